// Stand-in for AWS S3: starts the S3 emulator @20minutes/s3rver with one bucket, for the library's tests and example.
// Start: node --openssl-legacy-provider stubs/s3.js PORT DIRECTORY BUCKET (binds 127.0.0.1:PORT; credentials S3RVER / S3RVER;
// the flag lets s3rver make the continuation tokens of a listing that goes on past one page)
const S3rver = require('@20minutes/s3rver');
const [port, directory, bucket] = process.argv.slice(2);

new S3rver({ address: '127.0.0.1', port: Number(port), directory, allowMismatchedSignatures: true, silent: true, configureBuckets: [{ name: bucket }] }).run();
